-- ALLALOR 새 DB 의 기본 구조 (MySQL / MariaDB)
-- 프로그램이 시작할 때 읽는 DB 구조 버전(db_version, db_version_history)과 주 창이 조회하는
-- A/S 접수(aslist_m), 그리고 aslist_m 의 외래키가 가리키는 표(customers, offices, employees)만 둔다.
-- 버전은 프로그램의 최신 버전(main = 20, '18.10.17')이므로 이 DB 로는 패치 없이 바로 주 창이 열린다.
SET NAMES utf8;

CREATE TABLE `db_version` (
`code`          VARCHAR(10)  NOT NULL             COMMENT '구분',
`ver`           INT          NOT NULL DEFAULT '0' COMMENT 'DB 구조 버전',
PRIMARY KEY (`code`)
) ENGINE=InnoDB CHARSET=utf8 COMMENT='DB 구조 버전';

CREATE TABLE `db_version_history` (
`code`           VARCHAR(10)  NOT NULL             COMMENT '구분 (main_: 업데이트 진행중)',
`ver`            INT          NOT NULL             COMMENT 'DB 구조 버전',
`ver_name`       VARCHAR(20)  NOT NULL DEFAULT ''  COMMENT '버전 이름',
`worker_pc_name` VARCHAR(50)  NOT NULL DEFAULT ''  COMMENT '업데이트한 컴퓨터',
`data_created`   DATETIME     NOT NULL             COMMENT '자료등록일시',
PRIMARY KEY (`code`, `ver`)
) ENGINE=InnoDB CHARSET=utf8 COMMENT='DB 구조 업데이트 이력';

CREATE TABLE `customers` (
`code`          INT          NOT NULL             COMMENT '거래처코드',
PRIMARY KEY (`code`)
) ENGINE=InnoDB CHARSET=utf8 COMMENT='거래처';

CREATE TABLE `offices` (
`code`          INT          NOT NULL             COMMENT '사업장코드',
PRIMARY KEY (`code`)
) ENGINE=InnoDB CHARSET=utf8 COMMENT='사업장';

CREATE TABLE `employees` (
`code`          INT          NOT NULL             COMMENT '사원코드',
PRIMARY KEY (`code`)
) ENGINE=InnoDB CHARSET=utf8 COMMENT='사원';

CREATE TABLE `aslist_m` (
`midx`          INT          NOT NULL AUTO_INCREMENT COMMENT '마스터번호',
`dealdate`      DATE         NOT NULL             COMMENT '접수일자',
`plandate`      DATE         NOT NULL             COMMENT '예정일자',
`ccode`         INT          NOT NULL             COMMENT '업체코드',
`ocode`         INT          NOT NULL DEFAULT '1' COMMENT '사업장코드',
`charge_code`   INT          NOT NULL DEFAULT '0' COMMENT '담당자코드',
`input_type`    TINYINT      NOT NULL DEFAULT '0' COMMENT '입력 구분[CAT:7]{0:미정, 1:기본화면, 10:POS, 20:PDA...}',
`remarks`       VARCHAR(100) NOT NULL DEFAULT ''  COMMENT '비고',
`data_created`  DATETIME     NOT NULL             COMMENT '자료등록일시',
`data_creator`  INT          NOT NULL DEFAULT '0' COMMENT '자료등록자',
`data_updated`  TIMESTAMP    NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP COMMENT '자료수정일시',
`data_updater`  INT          NOT NULL DEFAULT '0' COMMENT '자료수정자',
PRIMARY KEY (`midx`),
INDEX `idx_aslist_m__dealdate` (`dealdate`),
CONSTRAINT `fk_aslist_m__ccode` FOREIGN KEY (`ccode`) REFERENCES `customers` (`code`) ON UPDATE CASCADE,
CONSTRAINT `fk_aslist_m__ocode` FOREIGN KEY (`ocode`) REFERENCES `offices` (`code`) ON UPDATE CASCADE,
CONSTRAINT `fk_aslist_m__charge_code` FOREIGN KEY (`charge_code`) REFERENCES `employees` (`code`) ON UPDATE CASCADE
) ENGINE=InnoDB CHARSET=utf8 COMMENT='A/S관리 마스터';

INSERT INTO `db_version` (`code`, `ver`) VALUES ('main', 20);
INSERT INTO `db_version_history` (`code`, `ver`, `ver_name`, `worker_pc_name`, `data_created`) VALUES ('main', 20, '18.10.17', '', NOW());
